// The page scripts that the components call through JS interop.

// Header's hamburger button: shows the mobile menu, or hides it again.
function hamburgerMenuToggle() {
    document.querySelector('.mobile-menu').classList.toggle('open');
    document.querySelector('.hamburger').classList.toggle('open');
}

// PageSpinner: marks the page as loading while the spinner's overlay is shown.
function setLoadingState(isLoading) {
    document.body.classList.toggle('loading', isLoading);
}

// Home page: builds the TRUSTED BY slider from the slides the page rendered. It is called after
// every render, so a slider that is already built is only updated.
function initTestamonials() {
    var container = document.querySelector('.carousel-testimonials');
    if (!container) {
        return;
    }
    if (container.swiper) {
        container.swiper.update();
        return;
    }
    new Swiper(container, {
        slidesPerView: 1,
        spaceBetween: 30,
        autoplay: { delay: 4000 },
        breakpoints: { 768: { slidesPerView: 3 } }
    });
}
